// The inbox (notifications the service sends an account), notification settings, quiet hours per
// workspace, and the calendar feed link.

use crate::ffi::{arg, arg_str, ret, ret_str, CoreError, RustBuffer};
use crate::store::{now, random_u64, Core, Service};

/// AppNotification = { id, kind, workspace_id, actor_id, title, body, link, page_id, task_id, created_at, read_at, is_read }
#[derive(Default, Clone)]
pub struct AppNotification {
    pub id: String,
    pub kind: String,
    pub workspace_id: Option<String>,
    pub actor_id: Option<String>,
    pub title: String,
    pub body: String,
    pub link: Option<String>,
    pub page_id: Option<String>,
    pub task_id: Option<String>,
    pub created_at: String,
    pub read_at: Option<String>,
    pub is_read: bool,
}
persist!(AppNotification { id, kind, workspace_id, actor_id, title, body, link, page_id, task_id, created_at, read_at, is_read });

#[derive(Default, Clone)]
pub struct Notice {
    pub user: String,
    pub item: AppNotification,
}
persist!(Notice { user, item });

#[derive(Default, Clone)]
pub struct Inbox {
    pub notices: Vec<Notice>,
}
persist!(Inbox { notices });

/// NotificationPage = { items, unread, next_before: Option<String> }
#[derive(Default)]
pub struct NotificationPage {
    pub items: Vec<AppNotification>,
    pub unread: u32,
    pub next_before: Option<String>,
}
persist!(NotificationPage { items, unread, next_before });

/// NotificationSettings = { time_zone, email_enabled, default_reminder_time, digest_enabled, digest_time }
#[derive(Default, Clone)]
pub struct NotificationSettings {
    pub time_zone: String,
    pub email_enabled: bool,
    pub default_reminder_time: String,
    pub digest_enabled: bool,
    pub digest_time: String,
}
persist!(NotificationSettings { time_zone, email_enabled, default_reminder_time, digest_enabled, digest_time });

/// NotificationSettingsChange: the same fields, each optional.
#[derive(Default)]
pub struct NotificationSettingsChange {
    pub time_zone: Option<String>,
    pub email_enabled: Option<bool>,
    pub default_reminder_time: Option<String>,
    pub digest_enabled: Option<bool>,
    pub digest_time: Option<String>,
}
persist!(NotificationSettingsChange { time_zone, email_enabled, default_reminder_time, digest_enabled, digest_time });

/// QuietHours = { workspace_id, start, end } ("HH:MM")
#[derive(Default, Clone)]
pub struct QuietHours {
    pub workspace_id: String,
    pub start: String,
    pub end: String,
}
persist!(QuietHours { workspace_id, start, end });

/// TestNotificationResult = { sent, failed, skipped }
#[derive(Default)]
pub struct TestNotificationResult {
    pub sent: u32,
    pub failed: u32,
    pub skipped: u32,
}
persist!(TestNotificationResult { sent, failed, skipped });

/// A time of day "HH:MM".
pub fn check_time(t: &str) -> Result<(), CoreError> {
    let ok = t.len() == 5
        && t.as_bytes()[2] == b':'
        && t[..2].parse::<u32>().is_ok_and(|h| h < 24 && t[..2].bytes().all(|b| b.is_ascii_digit()))
        && t[3..].parse::<u32>().is_ok_and(|m| m < 60 && t[3..].bytes().all(|b| b.is_ascii_digit()));
    if ok { Ok(()) } else { Err(CoreError::invalid(&format!("{t:?} is not a time like 09:30"))) }
}

impl Service {
    /// Puts a notification in `user`'s inbox; the notification, to point it at a page or task.
    pub fn notify(&mut self, user: &str, kind: &str, title: &str, body: &str, workspace: Option<String>, actor: Option<String>) -> &mut AppNotification {
        let id = self.new_id("ntf");
        let item = AppNotification {
            id,
            kind: kind.into(),
            workspace_id: workspace,
            actor_id: actor,
            title: title.into(),
            body: body.into(),
            created_at: now(),
            ..Default::default()
        };
        self.inbox.notices.push(Notice { user: user.into(), item });
        &mut self.inbox.notices.last_mut().unwrap().item
    }

    /// Tells `user` what `actor` did that concerns them, titled "{actor's name} {what}" as the app's
    /// inbox shows it; nothing when it is their own doing.
    pub fn tell(&mut self, user: &str, actor: &str, kind: &str, what: &str, body: &str, ws: &str) -> Option<&mut AppNotification> {
        if user == actor {
            return None;
        }
        let title = format!("{} {what}", self.user_of(actor).name);
        Some(self.notify(user, kind, &title, body, Some(ws.into()), Some(actor.into())))
    }

    fn unread(&self, user: &str) -> u32 {
        self.inbox.notices.iter().filter(|n| n.user == user && !n.item.is_read).count() as u32
    }
}

fn read(n: &mut AppNotification) {
    if !n.is_read {
        n.is_read = true;
        n.read_at = Some(now());
    }
}

// Newest first; `before` is the id of the last notification of the previous page.
export!(fn uniffi_nv_core_fn_method_core_notifications(core: &Core, limit: RustBuffer, before: RustBuffer) -> RustBuffer {
    let (me, limit, before) = (core.online()?, arg::<Option<u32>>(limit), arg::<Option<String>>(before));
    core.with_service(|s| {
        s.fire_reminders(&me);
        let mine: Vec<&AppNotification> = s.inbox.notices.iter().rev().filter(|n| n.user == me).map(|n| &n.item).collect();
        let start = match &before {
            Some(b) => mine.iter().position(|n| n.id == *b).map(|i| i + 1).ok_or_else(|| CoreError::not_found("Notification"))?,
            None => 0,
        };
        let items: Vec<AppNotification> = mine.iter().skip(start).take(limit.unwrap_or(50) as usize).map(|n| (*n).clone()).collect();
        let more = start + items.len() < mine.len();
        let next_before = items.last().filter(|_| more).map(|n| n.id.clone());
        Ok(ret(&NotificationPage { items, unread: s.unread(&me), next_before }))
    })
});

export!(fn uniffi_nv_core_fn_method_core_unread_notification_count(core: &Core) -> u32 {
    let me = core.online()?;
    Ok(core.with_service(|s| {
        s.fire_reminders(&me);
        s.unread(&me)
    }))
});

export!(fn uniffi_nv_core_fn_method_core_mark_notification_read(core: &Core, id: RustBuffer) -> () {
    let (me, id) = (core.online()?, arg_str(id));
    core.with_service(|s| {
        let n = s.inbox.notices.iter_mut().find(|n| n.user == me && n.item.id == id).ok_or_else(|| CoreError::not_found("Notification"))?;
        read(&mut n.item);
        Ok(())
    })
});

export!(fn uniffi_nv_core_fn_method_core_mark_all_notifications_read(core: &Core) -> () {
    let me = core.online()?;
    core.with_service(|s| s.inbox.notices.iter_mut().filter(|n| n.user == me).for_each(|n| read(&mut n.item)));
    Ok(())
});

export!(fn uniffi_nv_core_fn_method_core_notification_settings(core: &Core) -> RustBuffer {
    let me = core.online()?;
    Ok(ret(&core.with_service(|s| s.prefs(&me).notifications.clone())))
});

export!(fn uniffi_nv_core_fn_method_core_update_notification_settings(core: &Core, change: RustBuffer) -> RustBuffer {
    let (me, ch) = (core.online()?, arg::<NotificationSettingsChange>(change));
    for t in [&ch.default_reminder_time, &ch.digest_time].into_iter().flatten() {
        check_time(t)?;
    }
    if ch.time_zone.as_deref().is_some_and(|z| z.trim().is_empty()) {
        return Err(CoreError::invalid("Pick a time zone"));
    }
    core.with_service(|s| {
        let n = &mut s.prefs(&me).notifications;
        ch.time_zone.map(|v| n.time_zone = v.trim().into());
        ch.email_enabled.map(|v| n.email_enabled = v);
        ch.default_reminder_time.map(|v| n.default_reminder_time = v);
        ch.digest_enabled.map(|v| n.digest_enabled = v);
        ch.digest_time.map(|v| n.digest_time = v);
        Ok(ret(&n.clone()))
    })
});

export!(fn uniffi_nv_core_fn_method_core_quiet_hours(core: &Core) -> RustBuffer {
    let me = core.online()?;
    Ok(ret(&core.with_service(|s| s.prefs(&me).quiet.clone())))
});

export!(fn uniffi_nv_core_fn_method_core_set_quiet_hours(core: &Core, workspace_id: RustBuffer, start: RustBuffer, end: RustBuffer) -> RustBuffer {
    let (me, ws, start, end) = (core.online()?, arg_str(workspace_id), arg_str(start), arg_str(end));
    check_time(&start)?;
    check_time(&end)?;
    if start == end {
        return Err(CoreError::invalid("Quiet hours need a different start and end"));
    }
    core.with_service(|s| {
        s.notes.member(&ws, &me)?;
        let q = QuietHours { workspace_id: ws.clone(), start, end };
        let quiet = &mut s.prefs(&me).quiet;
        quiet.retain(|q| q.workspace_id != ws);
        quiet.push(q.clone());
        Ok(ret(&q))
    })
});

export!(fn uniffi_nv_core_fn_method_core_clear_quiet_hours(core: &Core, workspace_id: RustBuffer) -> () {
    let (me, ws) = (core.online()?, arg_str(workspace_id));
    core.with_service(|s| s.prefs(&me).quiet.retain(|q| q.workspace_id != ws));
    Ok(())
});

// Sends a test to the account's push devices and puts it in the inbox.
export!(fn uniffi_nv_core_fn_method_core_send_test_notification(core: &Core) -> RustBuffer {
    let me = core.online()?;
    core.with_service(|s| {
        let devices = s.prefs(&me).push.len() as u32;
        s.notify(&me, "test", "Test notification", "Notifications reach this account.", None, None);
        Ok(ret(&TestNotificationResult { sent: devices, failed: 0, skipped: (devices == 0) as u32 }))
    })
});

export!(fn uniffi_nv_core_fn_method_core_calendar_feed_enabled(core: &Core) -> i8 {
    let me = core.online()?;
    Ok(core.with_service(|s| s.prefs(&me).calendar.is_some()) as i8)
});

// A new feed link (the old one stops working).
export!(fn uniffi_nv_core_fn_method_core_reset_calendar_feed(core: &Core) -> RustBuffer {
    let me = core.online()?;
    let token = format!("{:016x}{:016x}", random_u64(), random_u64());
    core.with_service(|s| s.prefs(&me).calendar = Some(token.clone()));
    Ok(ret_str(&core.url(&format!("/calendar/{token}.ics"))))
});

export!(fn uniffi_nv_core_fn_method_core_disable_calendar_feed(core: &Core) -> () {
    let me = core.online()?;
    core.with_service(|s| s.prefs(&me).calendar = None);
    Ok(())
});
