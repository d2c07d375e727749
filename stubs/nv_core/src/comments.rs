// Comment threads on pages: a thread quotes the text it is on and holds its comments.

use crate::ffi::{arg_str, ret, CoreError, RustBuffer};
use crate::livepage::can_read;
use crate::store::{now, Core, Service};

#[derive(Default, Clone)]
pub struct Comment {
    pub id: String,
    pub thread_id: String,
    pub author_id: String,
    pub body: String,
    pub created_at: String,
    pub edited_at: Option<String>,
}
persist!(Comment { id, thread_id, author_id, body, created_at, edited_at });

/// Saved and sent as CommentThread.
#[derive(Default, Clone)]
pub struct Thread {
    pub id: String,
    pub page_id: String,
    pub workspace_id: String,
    pub quote: String,
    pub created_by: String,
    pub created_at: String,
    pub resolved: bool,
    pub resolved_at: Option<String>,
    pub resolved_by: Option<String>,
    pub comments: Vec<Comment>,
}
persist!(Thread { id, page_id, workspace_id, quote, created_by, created_at, resolved, resolved_at, resolved_by, comments });

fn body_ok(body: &str) -> Result<String, CoreError> {
    match body.trim() {
        "" => Err(CoreError::invalid("A comment needs some text")),
        b => Ok(b.to_string()),
    }
}

fn thread_mut<'a>(s: &'a mut Service, id: &str) -> Result<&'a mut Thread, CoreError> {
    s.page_extras.threads.iter_mut().find(|t| t.id == id).ok_or_else(|| CoreError::not_found("Comment thread"))
}

/// Runs `f` on a thread of a page the user may read.
fn on_thread(core: &Core, id: &str, f: impl FnOnce(&mut Thread, &str) -> Result<(), CoreError>) -> Result<RustBuffer, CoreError> {
    let me = core.me()?;
    core.with_service(|s| {
        let page = thread_mut(s, id)?.page_id.clone();
        can_read(s, &page, &me)?;
        let t = thread_mut(s, id)?;
        f(t, &me)?;
        Ok(ret(&*t))
    })
}

fn new_comment(s: &mut Service, thread: &str, me: &str, body: String) -> Comment {
    Comment { id: s.new_id("cmt"), thread_id: thread.into(), author_id: me.into(), body, created_at: now(), edited_at: None }
}

/// A comment's text with its mentions (`@[Name](id)`) as "@Name", and the ids they name.
fn mentions(body: &str) -> (String, Vec<String>) {
    let (mut text, mut ids, mut rest) = (String::new(), vec![], body);
    while let Some(i) = rest.find("@[") {
        text.push_str(&rest[..=i]);
        rest = &rest[i + 2..];
        let m = rest.split_once(']').and_then(|(name, tail)| Some((name, tail.strip_prefix('(')?.split_once(')')?)));
        if let Some((name, (id, tail))) = m.filter(|(name, _)| !name.contains('\n')) {
            text.push_str(name);
            ids.push(id.to_string());
            rest = tail;
        } else {
            text.push('[');
        }
    }
    text.push_str(rest);
    (text, ids)
}

/// Tells those `me`'s comment on a thread mentions, then the page's owner and the thread's
/// starter, once each and only those who may read the page.
fn tell_comment(s: &mut Service, thread: &str, me: &str, body: &str) {
    let Some(t) = s.page_extras.threads.iter().find(|t| t.id == thread) else { return };
    let (page, ws, starter) = (t.page_id.clone(), t.workspace_id.clone(), t.created_by.clone());
    let (title, owner) = s.notes.page(&page).map(|p| (p.title.clone(), p.created_by.clone())).unwrap_or_default();
    let (text, mentioned) = mentions(body);
    let concerned = mentioned.into_iter().map(|u| (u, "mention", "mentioned you in")).chain([(owner, "comment", "commented on"), (starter, "comment", "commented on")]);
    let mut told = vec![];
    for (user, kind, what) in concerned {
        if !told.contains(&user) {
            tell_on_page(s, &user, me, kind, &format!("{what} “{title}”"), &text, &page, &ws);
            told.push(user);
        }
    }
}

/// Tells `user` what `me` did on a page, when they may read it; the notice opens the page.
pub fn tell_on_page(s: &mut Service, user: &str, me: &str, kind: &str, what: &str, body: &str, page: &str, ws: &str) {
    if s.page_for_reading(page, user).is_ok() {
        if let Some(n) = s.tell(user, me, kind, what, body, ws) {
            n.page_id = Some(page.into());
        }
    }
}

export!(fn uniffi_nv_core_fn_func_new_comment_thread_id() -> RustBuffer {
    Ok(crate::ffi::ret_str(&crate::store::uuid()))
});

export!(fn uniffi_nv_core_fn_method_core_page_comments(core: &Core, page_id: RustBuffer) -> RustBuffer {
    let (me, page) = (core.me()?, arg_str(page_id));
    core.with_service(|s| {
        can_read(s, &page, &me)?;
        let list: Vec<Thread> = s.page_extras.threads.iter().filter(|t| t.page_id == page).cloned().collect();
        Ok(ret(&list))
    })
});

export!(fn uniffi_nv_core_fn_method_core_add_comment_thread(core: &Core, page_id: RustBuffer, thread_id: RustBuffer, quote: RustBuffer, body: RustBuffer) -> RustBuffer {
    let me = core.me()?;
    let (page, id, quote, body) = (arg_str(page_id), arg_str(thread_id), arg_str(quote), body_ok(&arg_str(body))?);
    if id.trim().is_empty() {
        return Err(CoreError::invalid("A thread needs an id"));
    }
    core.with_service(|s| {
        can_read(s, &page, &me)?;
        if s.page_extras.threads.iter().any(|t| t.id == id) {
            return Err(CoreError::server(409, "That comment thread already exists", "conflict"));
        }
        let c = new_comment(s, &id, &me, body);
        let workspace_id = s.notes.ws_of(crate::tree::TrashKind::Page, &page);
        let t = Thread { id, page_id: page, workspace_id, quote, created_by: me.clone(), created_at: now(), comments: vec![c], ..Default::default() };
        s.page_extras.threads.push(t.clone());
        tell_comment(s, &t.id, &me, &t.comments[0].body);
        Ok(ret(&t))
    })
});

export!(fn uniffi_nv_core_fn_method_core_reply_to_comment_thread(core: &Core, thread_id: RustBuffer, body: RustBuffer) -> RustBuffer {
    let (id, body) = (arg_str(thread_id), body_ok(&arg_str(body))?);
    let me = core.me()?;
    let c = core.with_service(|s| new_comment(s, &id, &me, body.clone()));
    let out = on_thread(core, &id, |t, _| {
        t.comments.push(c);
        Ok(())
    })?;
    core.with_service(|s| tell_comment(s, &id, &me, &body));
    Ok(out)
});

export!(fn uniffi_nv_core_fn_method_core_resolve_comment_thread(core: &Core, thread_id: RustBuffer) -> RustBuffer {
    on_thread(core, &arg_str(thread_id), |t, me| {
        if !t.resolved {
            (t.resolved, t.resolved_at, t.resolved_by) = (true, Some(now()), Some(me.into()));
        }
        Ok(())
    })
});

export!(fn uniffi_nv_core_fn_method_core_reopen_comment_thread(core: &Core, thread_id: RustBuffer) -> RustBuffer {
    on_thread(core, &arg_str(thread_id), |t, _| {
        (t.resolved, t.resolved_at, t.resolved_by) = (false, None, None);
        Ok(())
    })
});

fn thread_of_comment(core: &Core, comment: &str) -> Result<String, CoreError> {
    core.with_service(|s| s.page_extras.threads.iter().find(|t| t.comments.iter().any(|c| c.id == comment)).map(|t| t.id.clone()))
        .ok_or_else(|| CoreError::not_found("Comment"))
}

export!(fn uniffi_nv_core_fn_method_core_edit_comment(core: &Core, comment_id: RustBuffer, body: RustBuffer) -> RustBuffer {
    let (cid, body) = (arg_str(comment_id), body_ok(&arg_str(body))?);
    let tid = thread_of_comment(core, &cid)?;
    on_thread(core, &tid, |t, me| {
        let c = t.comments.iter_mut().find(|c| c.id == cid).ok_or_else(|| CoreError::not_found("Comment"))?;
        if c.author_id != me {
            return Err(CoreError::forbidden("Only its author can edit a comment"));
        }
        (c.body, c.edited_at) = (body, Some(now()));
        Ok(())
    })
});

// Deletes a comment; true when that emptied (and so deleted) its thread.
export!(fn uniffi_nv_core_fn_method_core_delete_comment(core: &Core, comment_id: RustBuffer) -> i8 {
    let cid = arg_str(comment_id);
    let tid = thread_of_comment(core, &cid)?;
    let me = core.me()?;
    // The app offers Delete on others' comments to the workspace's owners and admins too.
    let admin = core.with_service(|s| s.page_extras.threads.iter().find(|t| t.id == tid).and_then(|t| s.notes.role(&t.workspace_id, &me))).is_some_and(|r| crate::workspace::is_admin(&r));
    on_thread(core, &tid, |t, me| {
        if !admin && t.comments.iter().any(|c| c.id == cid && c.author_id != me) {
            return Err(CoreError::forbidden("Only its author can delete a comment"));
        }
        t.comments.retain(|c| c.id != cid);
        Ok(())
    })?;
    Ok(core.with_service(|s| {
        let empty = s.page_extras.threads.iter().any(|t| t.id == tid && t.comments.is_empty());
        s.page_extras.threads.retain(|t| !(t.id == tid && t.comments.is_empty()));
        empty as i8
    }))
});

export!(fn uniffi_nv_core_fn_method_core_delete_comment_thread(core: &Core, thread_id: RustBuffer) -> () {
    let id = arg_str(thread_id);
    on_thread(core, &id, |_, _| Ok(()))?;
    core.with_service(|s| s.page_extras.threads.retain(|t| t.id != id));
    Ok(())
});
